// Local Parse back-end for the game (loopback only).
process.env.PARSE_SERVER_LOGS_FOLDER ||= '/tmp/game-parse-logs'; // read when parse-server loads
const express = require('express');
const { ParseServer } = require('parse-server');
const settings = require('./settings.json');

const url = 'http://127.0.0.1:1337/parse';
const server = new ParseServer({
  databaseURI: process.env.DATABASE_URI || 'postgres://postgres@127.0.0.1:5433/parse',
  appId: 'game-app-id',
  restAPIKey: 'game-rest-key',
  masterKey: 'game-master-key',
  serverURL: url,
  allowClientClassCreation: true,
});

(async () => {
  await server.start();
  const app = express();
  app.use('/parse', server.app);
  await new Promise((ok) => app.listen(1337, '127.0.0.1', ok));
  const headers = { 'X-Parse-Application-Id': 'game-app-id', 'X-Parse-Master-Key': 'game-master-key', 'Content-Type': 'application/json' };
  const res = await (await fetch(url + '/classes/Settings?limit=1', { headers })).json();
  if (!res.results || res.results.length === 0) {
    const r = await fetch(url + '/classes/Settings', { method: 'POST', headers, body: JSON.stringify(settings) });
    console.log('Settings row created:', r.status, await r.text());
  }
})().catch((e) => { console.error(e); process.exit(1); });
